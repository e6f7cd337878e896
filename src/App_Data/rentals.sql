CREATE TABLE users (
    Name nvarchar(50),
    Date_of_Birth nvarchar(50),
    Gender nvarchar(10),
    Username nvarchar(50),
    Password nvarchar(100)
);

CREATE TABLE user_details (
    ID int IDENTITY(1,1) PRIMARY KEY,
    name nvarchar(50),
    username nvarchar(50),
    dob nvarchar(50),
    gender nvarchar(10),
    email nvarchar(50),
    profile_password nvarchar(100)
);

CREATE TABLE document (
    Id int IDENTITY(1,1) PRIMARY KEY,
    user_id int,
    file_name nvarchar(255),
    type nvarchar(50),
    protection nvarchar(20),
    data varbinary(MAX)
);
